// Stand-in for the BOLA planner server (Planner.jar) the game starts and talks to over TCP. It does
// no planning: each request line gets its reply document at once, and a GetPlanRequest's plan is
// handed back unchanged, so the plan executed is the one the player made.
import java.io.BufferedReader;
import java.io.InputStreamReader;
import java.io.OutputStream;
import java.io.PrintStream;
import java.io.StringReader;
import java.io.StringWriter;
import java.net.InetAddress;
import java.net.ServerSocket;
import java.net.Socket;
import java.nio.charset.StandardCharsets;
import javax.xml.parsers.DocumentBuilderFactory;
import javax.xml.transform.OutputKeys;
import javax.xml.transform.Transformer;
import javax.xml.transform.TransformerFactory;
import javax.xml.transform.dom.DOMSource;
import javax.xml.transform.stream.StreamResult;
import org.w3c.dom.Document;
import org.w3c.dom.Element;
import org.w3c.dom.Node;
import org.xml.sax.InputSource;

public class Planner {
    public static void main(String[] args) throws Exception {
        int port = args.length > 0 ? Integer.parseInt(args[0]) : 7777;
        // The first reply loads the XML classes, which is slow; made unseen before the port opens,
        // the game's connect waits for it, as it waits for a real planner to start.
        PrintStream shown = System.out;
        System.setOut(new PrintStream(OutputStream.nullOutputStream()));
        reply("<GetPlanRequest transaction=\"0\"><plan/></GetPlanRequest>");
        System.setOut(shown);
        try (ServerSocket server = new ServerSocket(port, 50, InetAddress.getLoopbackAddress())) {
            while (true) {
                Socket client = server.accept();
                new Thread(() -> serve(client)).start();
            }
        }
    }

    static void serve(Socket client) {
        try (Socket socket = client) {
            BufferedReader in = new BufferedReader(new InputStreamReader(socket.getInputStream(), StandardCharsets.US_ASCII));
            OutputStream out = socket.getOutputStream();
            String line;
            while ((line = in.readLine()) != null) {
                if (line.trim().isEmpty()) continue;
                out.write(reply(line).getBytes(StandardCharsets.US_ASCII));
                out.flush();
            }
        } catch (Exception e) {
            System.out.println("planner: " + e);
        }
    }

    /** The reply's root is the request's, with Request or Report turned into Response. */
    static String reply(String request) throws Exception {
        DocumentBuilderFactory factory = DocumentBuilderFactory.newInstance();
        factory.setExpandEntityReferences(false);
        factory.setFeature("http://apache.org/xml/features/disallow-doctype-decl", true);
        Element root = factory.newDocumentBuilder().parse(new InputSource(new StringReader(request))).getDocumentElement();
        String name = root.getTagName();
        String transaction = root.getAttribute("transaction");
        System.out.println("planner: " + name + " " + transaction);
        Document answer = factory.newDocumentBuilder().newDocument();
        Element top = answer.createElement(name.replace("Request", "Response").replace("Report", "Response"));
        top.setAttribute("transaction", transaction);
        answer.appendChild(top);
        if (name.equals("GetPlanRequest")) {
            Node plan = root.getElementsByTagName("plan").item(0);
            if (plan != null) top.appendChild(answer.importNode(plan, true));
        }
        Transformer writer = TransformerFactory.newInstance().newTransformer();
        writer.setOutputProperty(OutputKeys.OMIT_XML_DECLARATION, "yes");
        StringWriter text = new StringWriter();
        writer.transform(new DOMSource(answer), new StreamResult(text));
        return text.toString();
    }
}
